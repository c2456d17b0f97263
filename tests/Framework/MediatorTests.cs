/*
 * Tests how the shared Mediator.Instance delivers messages: to protected MediatorMessageSink
 * methods, to overridden sinks, to colleagues that were unregistered, and to plain delegate
 * handlers. The tests never register a Colleague themselves, so building a
 * MediatorEnabledViewModel is what connects its sinks.
 */
using MVVm.Core;
using Xunit;

namespace ZALVETIX.Tests.Framework
{
    public class MediatorTests
    {
        /// <summary>
        /// Counts calls to its "Other" sink, one per call, and stores the last "Hello" payload, so
        /// a test can tell which sinks ran.
        /// </summary>
        class Colleague : MediatorEnabledViewModel<object>
        {
            public object Received;
            public int Other;

            [MediatorMessageSink("Tests.Mediator.Hello")]
            protected void Hello(object data) { Received = data; }

            [MediatorMessageSink("Tests.Mediator.Other")]
            protected virtual void OnOther(object data) { Other++; }
        }

        /// <summary>
        /// The override carries the same key as the base method; the test expects 10, not 11, so
        /// the sink must run only once, through the override.
        /// </summary>
        class Derived : Colleague
        {
            [MediatorMessageSink("Tests.Mediator.Other")]
            protected override void OnOther(object data) { Other += 10; }
        }

        [Fact]
        public void DeliversToProtectedSinkOfItsKeyOnly()
        {
            var c = new Colleague();
            Mediator.Instance.NotifyColleagues<string>("Tests.Mediator.Hello", "payload");
            Assert.Equal("payload", c.Received);
            // Other stays 0, so the "Hello" message reaches only the sink declared with that key.
            Assert.Equal(0, c.Other);
        }

        [Fact]
        public void OverriddenSinkRunsOnceThroughTheOverride()
        {
            var d = new Derived();
            Mediator.Instance.NotifyColleagues<object>("Tests.Mediator.Other", null);
            Assert.Equal(10, d.Other);
        }

        [Fact]
        public void AnUnregisteredColleagueNoLongerReceives()
        {
            var closed = new Colleague();
            var open = new Colleague();
            Mediator.Instance.Unregister(closed);
            Mediator.Instance.NotifyColleagues<string>("Tests.Mediator.Hello", "after");
            // Only the colleague passed to Unregister stops receiving; the other still gets the
            // same message.
            Assert.Null(closed.Received);
            Assert.Equal("after", open.Received);
        }

        [Fact]
        public void DeliversToRegisteredHandler()
        {
            string got = null;
            Mediator.Instance.RegisterHandler("Tests.Mediator.Handler", (System.Action<string>)(s => got = s));
            Mediator.Instance.NotifyColleagues("Tests.Mediator.Handler", "x");
            Assert.Equal("x", got);
        }
    }
}
