/*
 * Base class for the Renrira components. It holds the class, style, extra attributes and element
 * id that each component renders, plus a logger that is created on demand.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;

namespace AlreMex.Components
{
    public class RenriraComponentBase : ComponentBase
    {
        [Inject]
        private ILoggerFactory LoggerFactory { get; set; }

        private ILogger _logger;

        protected ILogger Logger {
            get { return _logger; }
            set
            {
                if (_logger != null)
                {
                    return;
                }

                // The logger is created for the runtime type, so a derived component logs under
                // its own type name.
                _logger = LoggerFactory.CreateLogger(GetType());
            }
        }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        /// <summary>
        /// Spread onto the rendered element through AddMultipleAttributes; a null dictionary adds
        /// nothing.
        /// </summary>
        [Parameter]
        public Dictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Specify and id. Will generate a Guid if none is specified
        /// </summary>
        [Parameter]
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
    }
}
