// Stands in for MvvmCross 5's messenger plug-in, because the package registry here does not serve it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    public enum MvxReference
    {
        Weak = 0,
        Strong = 1
    }

    /// <summary>
    /// Keeps the delivery action alive while the token is held; disposing it unsubscribes.
    /// </summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _unsubscribe;
        private readonly object _deliveryAction;

        internal MvxSubscriptionToken(Guid id, Action unsubscribe, object deliveryAction)
        {
            Id = id;
            _unsubscribe = unsubscribe;
            _deliveryAction = deliveryAction;
        }

        public Guid Id { get; }

        public void Dispose()
        {
            _unsubscribe();
        }
    }

    public interface IMvxMessenger
    {
        /// <summary>
        /// The tag is accepted but never stored, whereas MvvmCross keeps it with the subscription
        /// so subscriptions can be counted or listed by tag.
        /// </summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    /// <summary>
    /// Delivers on the publishing thread. A weak subscription holds its action weakly (the token holds
    /// it strongly) and is dropped once the action has been collected.
    /// </summary>
    internal sealed class MvxMessenger : IMvxMessenger
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Dictionary<Guid, Subscription>> _subscriptions = new Dictionary<Type, Dictionary<Guid, Subscription>>();

        /// <summary>
        /// Subscribing and unsubscribing publish nothing here, whereas MvvmCross publishes an
        /// MvxSubscriberChangeMessage. There are also no main-thread or thread-pool subscriptions,
        /// so every delivery runs on the publisher's thread.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            var id = Guid.NewGuid();
            var subscription = new Subscription(deliveryAction, reference, (action, message) => ((Action<TMessage>)action)((TMessage)message));
            lock (_lock)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var byId))
                {
                    _subscriptions[typeof(TMessage)] = byId = new Dictionary<Guid, Subscription>();
                }

                byId[id] = subscription;
            }

            return new MvxSubscriptionToken(id, () => Unsubscribe(typeof(TMessage), id), deliveryAction);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            Unsubscribe(typeof(TMessage), token.Id);
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            KeyValuePair<Guid, Subscription>[] subscriptions;
            lock (_lock)
            {
                if (!_subscriptions.TryGetValue(message.GetType(), out var byId))
                {
                    return;
                }

                subscriptions = byId.ToArray();
            }

            foreach (var entry in subscriptions)
            {
                var action = entry.Value.Action;
                if (action == null)
                {
                    Unsubscribe(message.GetType(), entry.Key);
                    continue;
                }

                entry.Value.Deliver(action, message);
            }
        }

        private void Unsubscribe(Type messageType, Guid id)
        {
            lock (_lock)
            {
                if (_subscriptions.TryGetValue(messageType, out var byId))
                {
                    byId.Remove(id);
                }
            }
        }

        private sealed class Subscription
        {
            private readonly Delegate _strong;
            private readonly WeakReference _weak;

            public Subscription(Delegate action, MvxReference reference, Action<Delegate, MvxMessage> deliver)
            {
                if (reference == MvxReference.Strong)
                {
                    _strong = action;
                }
                else
                {
                    _weak = new WeakReference(action);
                }

                Deliver = deliver;
            }

            public Action<Delegate, MvxMessage> Deliver { get; }

            public Delegate Action => _strong ?? (Delegate)_weak.Target;
        }
    }
}
