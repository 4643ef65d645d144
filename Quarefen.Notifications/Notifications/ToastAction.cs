/*
 * Holds one toast button's label, activation arguments and activation type. The constructor
 * rejects a null, empty or whitespace label or arguments with ArgumentNullException, so every
 * instance can become a button. Only ActivationType can change after construction.
 */
using Microsoft.Toolkit.Uwp.Notifications;
using System;

namespace Quarefen.Notifications.Notifications
{
    public class ToastAction
    {
        public ToastAction(string content, string arguments)
        {
            if (string.IsNullOrWhiteSpace(content))
            {
                throw new ArgumentNullException(nameof(content));
            }

            if (string.IsNullOrWhiteSpace(arguments))
            {
                throw new ArgumentNullException(nameof(arguments));
            }

            Content = content;
            Arguments = arguments;
        }

        public string Content { get; private set; }
        public string Arguments { get; private set; }
        public ToastActivationType ActivationType { get; set; }
    }
}
