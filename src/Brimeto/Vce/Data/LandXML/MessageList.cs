/*
 * A log-message list whose Add drops nulls and items already contained, and throws for any item
 * that is not a LogMessage.
 */
using System;
using System.Collections.Generic;

namespace Brimeto.Vce.Data.LandXML
{
    public class MessageList<T> : List<T>
    {
        public new void Add(T messageLog)
        {
            if (Equals(messageLog, null))
            {
                return;
            }
            if (!(messageLog is LogMessage))
            {
                throw new ArgumentException("The object should be a LogMessage");
            }
            if (Contains(messageLog))
            {
                return;
            }
            base.Add(messageLog);
        }

        /// <summary>
        /// Each item goes through Add; calls made through a List&lt;T&gt; reference skip both
        /// hiding methods.
        /// </summary>
        public new void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                Add(item);
            }
        }
    }
}
