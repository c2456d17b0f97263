using System;

namespace MVVm.Core
{
    /// <summary>
    /// Marks a method that receives the messages sent through the Mediator under this key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class MediatorMessageSinkAttribute : Attribute
    {
        public string Message { get; private set; }

        public MediatorMessageSinkAttribute(string message)
        {
            Message = message;
        }
    }
}
