global using System;
global using System.ComponentModel;
