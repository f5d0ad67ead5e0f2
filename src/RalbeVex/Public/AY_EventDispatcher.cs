using System; 
using System.Collections.Generic;

namespace RalbeVex.Public {
	/// <summary>
	/// Event dispatcher.
	/// </summary>
    public class AY_EventDispatcher {
        private static AY_EventDispatcher _Instance = null;
        /// <summary>
        /// Set to true only inside the Instance getter. This lets the constructor tell the
        /// singleton path apart from outside construction.
        /// </summary>
        private static bool singleton = false;

        private object target;
        private Dictionary<object, List<AY_EventListener>> listenerDict = new Dictionary<object, List<AY_EventListener>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RalbeVex.Public.AY_EventDispatcher"/> class.
        /// </summary>
        /// <param name="target">Target.</param>
        public AY_EventDispatcher(object target = null) {
            // Any direct new outside Instance throws, so every caller shares one listener table.
            if (!singleton) {
                throw new Exception("Can't new a AY_EventDispatcher directly, use AY_EventDispatcher.Instance to get instance.");
            }
            // With no target given, the dispatcher itself becomes the target stamped on every
            // dispatched event.
            this.target = target == null ? this : target;
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static AY_EventDispatcher Instance {
            get {
                if (_Instance == null) {
                    // The flag is raised only for the duration of this construction. Nothing here
                    // locks, so first access is expected to happen on a single thread.
                    singleton = true;
                    _Instance = new AY_EventDispatcher();
                    singleton = false;
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Dispatch the specified eventType.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        public void Dispatch(object eventType) {
            Dispatch(eventType, null);
        }

        /// <summary>
        /// Dispatch the specified eventType and data.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="data">Data.</param>
        public void Dispatch(object eventType, object data) {
            // An event type that was never registered returns here before the null check in
            // conformDataToEvent runs. ContainsKey(null) on a Dictionary throws
            // ArgumentNullException, though, so a null eventType fails here first.
            if (!listenerDict.ContainsKey(eventType)) {
            	return;
            }
            AY_Event evt = conformDataToEvent(eventType, data);
            // This iterates a copy of the list, so a handler that adds or removes a listener for the
            // same type during dispatch changes the next dispatch, not this pass.
            List<AY_EventListener> listeners = new List<AY_EventListener>(listenerDict[eventType]);
            for (int i = 0; i < listeners.Count; i++) {
            	AY_EventListener listen = listeners[i];
            	if (listen == null) {
            		continue;
            	}
                if (listeners[i].handler == null) {
                    continue;
                }
                // Each handler is stored as object, so it is called by type test. AY_EventHandler
                // handlers receive the event, and AY_EmptyHandler handlers are called with no
                // arguments.
                if (listeners[i].handler is AY_EventHandler) {
                    invokeEventCallback(evt, listeners[i].handler as AY_EventHandler);
                } else if (listeners[i].handler is AY_EmptyHandler) {
                    (listeners[i].handler as AY_EmptyHandler).Invoke();
                }
            }
        }

        /// <summary>
        /// Creates the event.
        /// </summary>
        /// <returns>The event.</returns>
        /// <param name="eventType">Event type.</param>
        /// <param name="data">Data.</param>
        private AY_Event createEvent(object eventType, object data) {
            return new AY_Event() { type = eventType, target = this, data = data };
        }

        /// <summary>
        /// Conforms the data to event.
        /// </summary>
        /// <returns>The data to event.</returns>
        /// <param name="eventType">Event type.</param>
        /// <param name="data">Data.</param>
        private AY_Event conformDataToEvent(object eventType, object data) {
            AY_Event evt = null;
            if (eventType == null) {
            	throw new Exception("Attempt to Dispatch to null.");
            }
            // Both branches produce the same event, so a null data value passes through unchanged.
            if (data == null) {
                evt = createEvent(eventType, null);
            } else {
                evt = createEvent(eventType, data);
            }
            // This overwrites the target set in createEvent, so events carry the constructor's
            // target rather than this.
            evt.target = target;
            return evt;
        }

        /// <summary>
        /// Invokes the event callback.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="handler">Handler.</param>
        private void invokeEventCallback(object data, AY_EventHandler handler) {
        	try {
        		handler.Invoke(data as AY_Event);
        	} catch (System.InvalidCastException) {
                throw new Exception("call method exception: " + handler.Method.Name);
            }
        }

        /// <summary>
        /// To the add listener.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        private void ToAddListener(object eventType, object handler) {
            // Adding the same handler twice creates two entries, and it then runs twice per
            // dispatch. Each Remove call takes out only one of them.
            if (!listenerDict.ContainsKey(eventType)) { 
                listenerDict[eventType] = new List<AY_EventListener>();
            }
            AY_EventListener listener = new AY_EventListener(eventType, handler);
            listenerDict[eventType].Add(listener);
        }

        /// <summary>
        /// Adds the listener.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        public void AddListener(object eventType, AY_EventHandler handler) {
            ToAddListener(eventType, handler);    
        }

        /// <summary>
        /// Adds the listener.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        public void AddListener(object eventType, AY_EmptyHandler handler) {
            ToAddListener(eventType, handler);
        }

        /// <summary>
        /// Gets the listener.
        /// </summary>
        /// <returns>The listener.</returns>
        /// <param name="listeners">Listeners.</param>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        private AY_EventListener GetListener(List<AY_EventListener> listeners, object eventType, object handler) {
            AY_EventListener listener = null;
            for (int i = 0; i < listeners.Count; i++) {
                // Delegate.Equals compares target and method, so a freshly created delegate for
                // the same method on the same object matches a stored one. A null stored handler
                // would throw here.
                if (listeners[i].eventType.Equals(eventType) && listeners[i].handler.Equals(handler)) {
                    listener = listeners[i];
                    break;
                }
            }
            return listener;
        }

        /// <summary>
        /// To the remove listener.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        private void ToRemoveListener(object eventType, object handler) {
            // A type that was registered once keeps its key even after its list empties, so
            // Dispatch still finds the key but invokes nothing.
            if (!listenerDict.ContainsKey(eventType)) {
				return;
			}
            AY_EventListener listener = GetListener(listenerDict[eventType], eventType, handler);
            if (listener != null) {
                listenerDict[eventType].Remove(listener);
            }
        }

        /// <summary>
        /// Removes the listener.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        public void RemoveListener(object eventType, AY_EventHandler handler) {
            ToRemoveListener(eventType, handler);
        }

        /// <summary>
        /// Removes the listener.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        public void RemoveListener(object eventType, AY_EmptyHandler handler) {
            ToRemoveListener(eventType, handler);
        }

        /// <summary>
        /// Removes the listener of object.
        /// </summary>
        /// <param name="obj">Object.</param>
        public void RemoveListenerOfObject(object obj) {
            // Matches are collected first and removed afterwards, because removing inside the
            // foreach would modify the dictionary's lists mid-iteration.
            List<AY_EventListener> listenerList = new List<AY_EventListener>();
            foreach (KeyValuePair<object, List<AY_EventListener>> item in listenerDict) {
                for (int i = 0; i < item.Value.Count; i++) {
                    // Target is null for static methods, so those listeners are never matched
                    // here. A null obj throws.
                    if (obj.Equals((item.Value[i].handler as Delegate).Target)) {
                        listenerList.Add(item.Value[i]);
                    }
                }
            }
            if (listenerList.Count > 0) {
                for (int i = 0; i < listenerList.Count; i++) {
                    ToRemoveListener(listenerList[i].eventType, listenerList[i].handler);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance has listener the specified eventType handler.
        /// </summary>
        /// <returns><c>true</c> if this instance has listener the specified eventType handler; otherwise, <c>false</c>.</returns>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        public bool HasListener(object eventType, AY_EventHandler handler) {
            if (!listenerDict.ContainsKey(eventType)) {
                return false;
            }
            return !(GetListener(listenerDict[eventType], eventType, handler) == null);
        }

        /// <summary>
        /// Determines whether this instance has listener the specified eventType handler.
        /// </summary>
        /// <returns><c>true</c> if this instance has listener the specified eventType handler; otherwise, <c>false</c>.</returns>
        /// <param name="eventType">Event type.</param>
        /// <param name="handler">Handler.</param>
        public bool HasListener(object eventType, AY_EmptyHandler handler) {
            if (!listenerDict.ContainsKey(eventType)) {
                return false;
            }
            return !(GetListener(listenerDict[eventType], eventType, handler) == null);
        }

        /// <summary>
        /// Updates the listener.
        /// </summary>
        /// <param name="toAdd">If set to <c>true</c> to add.</param>
        /// <param name="eventType">Event type.</param>
        /// <param name="callback">Callback.</param>
        public void UpdateListener(bool toAdd, object eventType, AY_EventHandler callback) {
            // true adds the callback and false removes one matching registration.
            if (toAdd) {
                AddListener(eventType, callback);
            } else {
                RemoveListener(eventType, callback);
            }
        }

        /// <summary>
        /// Updates the listener.
        /// </summary>
        /// <param name="toAdd">If set to <c>true</c> to add.</param>
        /// <param name="eventType">Event type.</param>
        /// <param name="callback">Callback.</param>
        public void UpdateListener(bool toAdd, object eventType, AY_EmptyHandler callback) {
            if (toAdd) {
                AddListener(eventType, callback);
            } else {
                RemoveListener(eventType, callback);
            }
        }
    }

    /// <summary>
    /// Both fields are untyped, so a handler is identified purely by delegate equality.
    /// </summary>
    internal class AY_EventListener {
        public object eventType;
        public object handler;
        public AY_EventListener(object eventType, object handler) {
            this.eventType = eventType;
            this.handler = handler;
        }
    }

    /// <summary>
    /// A listener that receives the dispatched event.
    /// </summary>
    public delegate void AY_EventHandler(AY_Event evt);

    /// <summary>
    /// A listener called with no arguments.
    /// </summary>
    public delegate void AY_EmptyHandler();

    /// <summary>
    /// Ay event.
    /// </summary>
    public class AY_Event {
        public object type { get; set; }
        public object target { get; set; }
        public object data { get; set; }

        public AY_Event() { }

        public AY_Event(object type, object data) {
            this.type = type;
            // The constructor parameters include no target, so this assigns the property to itself
            // and target stays null.
            this.target = target;
            this.data = data ;
        }
    }
}
