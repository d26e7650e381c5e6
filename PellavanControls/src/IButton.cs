/*
 * Internal contract for a button: text label, icon, activation flag, tap event.
 */
using System;
using Xamarin.Forms;

namespace Pellavan.Controls
{
    internal interface IButton
    {
        Label Field { get; set; }

        Image Icon { get; set; }

        bool IsActivated { get; set; }

        event EventHandler Tapped;
    }
}
