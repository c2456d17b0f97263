namespace MVVm.Core
{
    /// <summary>
    /// A view model that registers its message sinks with the mediator when it is built.
    /// T is the type of the messages' payload.
    /// </summary>
    public abstract class MediatorEnabledViewModel<T> : ViewModelBase
    {
        protected MediatorEnabledViewModel()
        {
            Mediator.Register(this);
        }

        public Mediator Mediator
        {
            get { return Mediator.Instance; }
        }
    }

    /// <summary>
    /// Same as MediatorEnabledViewModel, for the classes that derive from this name.
    /// </summary>
    public abstract class MediatorEnabledViewModelBase<T> : MediatorEnabledViewModel<T>
    {
    }
}
