/*
 * Checks the static event bus. The non-generic EventBus registers a receiver for every event type
 * it implements, while EventBus<T> covers one type, and both feed the same per-type receiver
 * lists. Each receiver appends its name to a shared list, so the final list records who heard
 * which event and in what order. Each test unregisters everything it registered, because the buses
 * are static and outlive a test.
 */
using System.Collections.Generic;
using Jamming.EventBus;
using Xunit;

namespace Tests
{
    public class BusTests
    {
        private struct Ping : IEvent
        {
        }

        private struct Pong : IEvent
        {
        }

        /// <summary>
        /// Implements both event interfaces so that a single EventBus.Register call can be seen
        /// adding it for Ping and Pong at once.
        /// </summary>
        private class Receiver : IEventReceiver<Ping>, IEventReceiver<Pong>
        {
            private readonly string name;
            private readonly List<string> heard;
            public System.Action OnPing;

            public Receiver(string name, List<string> heard)
            {
                this.name = name;
                this.heard = heard;
            }

            public void OnEvent(Ping e)
            {
                heard.Add(name);
                OnPing?.Invoke();
            }

            public void OnEvent(Pong e) => heard.Add(name + " pong");
        }

        [Fact]
        public void Each_receiver_hears_once_in_registration_order_on_every_event_type_it_takes()
        {
            var heard = new List<string>();
            var a = new Receiver("a", heard);
            var b = new Receiver("b", heard);
            EventBus.Register(b);
            EventBus<Ping>.Register(a);
            // Registering b a second time adds no second entry: the expected list holds "b" only
            // once per raise.
            EventBus.Register(b);
            EventBus.Raise(new Ping());
            EventBus<Pong>.Raise(new Pong());
            EventBus.UnRegister(b);
            // After these calls neither a nor b is on any bus, so the last Raise adds nothing to
            // the list.
            EventBus<Ping>.UnRegister(a);
            EventBus.Raise(new Ping());
            Assert.Equal(new[] { "b", "a", "b pong" }, heard);
        }

        [Fact]
        public void Receivers_registered_when_an_event_is_raised_hear_it_whatever_happens_during_it()
        {
            var heard = new List<string>();
            var a = new Receiver("a", heard);
            var late = new Receiver("late", heard);
            var removed = new Receiver("removed", heard);
            // This runs inside the first raise: late joins, removed leaves, and the hook clears
            // itself so the second raise changes nothing. The first raise still reaches removed
            // and skips late, giving "a", "removed". The second raise gives "a", "late".
            a.OnPing = () =>
            {
                EventBus<Ping>.Register(late);
                EventBus<Ping>.UnRegister(removed);
                a.OnPing = null;
            };
            EventBus<Ping>.Register(a);
            EventBus<Ping>.Register(removed);
            EventBus<Ping>.Raise(new Ping());
            EventBus<Ping>.Raise(new Ping());
            EventBus<Ping>.UnRegister(a);
            EventBus<Ping>.UnRegister(late);
            Assert.Equal(new[] { "a", "removed", "a", "late" }, heard);
        }
    }
}
