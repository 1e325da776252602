/*
 * Pairs a value getter with a setter that takes a value and a double; PhotonModelSync only stores
 * these pairs.
 */
using System;

namespace Network.Interfaces {
    public class SyncHandler {
        public readonly Func<object> Getter;
        public readonly Action<object, double> Setter;

        public SyncHandler(Func<object> getter, Action<object, double> setter) {
            Getter = getter;
            Setter = setter;
        }
    }
}
