/*
 * Color picker change data that describes one color in three ways: a hex string, RGBA and HSVA,
 * with every channel stored as an int.
 */
namespace AlreMex
{
    public class ColorPickerChangeEventData
    {
        public string Hex { get; set; }
        public ColorPickerRGBA RGBA { get; set; }
        public ColorPickerHSVA HSVA { get; set; }
    }

    public class ColorPickerHSVA
    {
        public int H { get; set; }
        public int S { get; set; }
        public int V { get; set; }
        public int A { get; set; }
    }

    public class ColorPickerRGBA
    {
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public int A { get; set; }
    }
}
