/*
 * Prefixes a message with a fixed tag and passes it to Traced handlers.
 */
using System;

namespace Pellavan.Controls
{
    public class Tracer
    {
        public static EventHandler Traced;

        public static void Write(object msg)
        {
            msg = "Pellavan.Controls --------> " + msg;
            Traced?.Invoke(msg, EventArgs.Empty);
        }
    }
}
