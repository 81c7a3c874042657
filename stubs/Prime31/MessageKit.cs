// Stand-in for Prime31's MessageKit, written for this project's scripts; not the library.
// Observers of a message number are called in the order added; one may remove itself while called.
using System;
using System.Collections.Generic;

namespace Prime31.MessageKit
{
    class Observers<THandler> where THandler : Delegate
    {
        internal static Dictionary<int, List<THandler>> byNumber = new Dictionary<int, List<THandler>>();

        static Observers()
        {
            MessageKit.clearers.Add(() => byNumber.Clear());
        }

        internal static void Add(int messageType, THandler handler)
        {
            if (!byNumber.TryGetValue(messageType, out var list))
                byNumber[messageType] = list = new List<THandler>();
            list.Add(handler);
        }

        internal static void Remove(int messageType, THandler handler)
        {
            if (byNumber.TryGetValue(messageType, out var list))
                list.Remove(handler);
        }

        internal static List<THandler> For(int messageType)
        {
            return byNumber.TryGetValue(messageType, out var list) ? new List<THandler>(list) : new List<THandler>();
        }
    }

    public static class MessageKit
    {
        internal static List<Action> clearers = new List<Action>();

        internal static void ClearAll() => clearers.ForEach(clear => clear());

        public static void addObserver(int messageType, Action handler) => Observers<Action>.Add(messageType, handler);
        public static void removeObserver(int messageType, Action handler) => Observers<Action>.Remove(messageType, handler);
        public static void post(int messageType) => Observers<Action>.For(messageType).ForEach(h => h());
    }

    public static class MessageKit<T>
    {
        public static void addObserver(int messageType, Action<T> handler) => Observers<Action<T>>.Add(messageType, handler);
        public static void removeObserver(int messageType, Action<T> handler) => Observers<Action<T>>.Remove(messageType, handler);
        public static void post(int messageType, T param) => Observers<Action<T>>.For(messageType).ForEach(h => h(param));
    }

    public static class MessageKit<T, U>
    {
        public static void addObserver(int messageType, Action<T, U> handler) => Observers<Action<T, U>>.Add(messageType, handler);
        public static void removeObserver(int messageType, Action<T, U> handler) => Observers<Action<T, U>>.Remove(messageType, handler);
        public static void post(int messageType, T firstParam, U secondParam) => Observers<Action<T, U>>.For(messageType).ForEach(h => h(firstParam, secondParam));
    }
}
