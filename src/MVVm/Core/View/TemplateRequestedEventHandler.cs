/*
 * Delegate signature for handlers that receive a sender and TemplateRequestedEventArgs.
 */
using System;

namespace MVVm.Core.View
{
    public delegate void TemplateRequestedEventHandler(Object sender, TemplateRequestedEventArgs e);
}
