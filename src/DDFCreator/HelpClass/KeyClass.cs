/*
 * Hands out Int64 keys from a shared counter and reuses keys returned by finalized instances,
 * oldest first. The lock covers the whole if/else, so the counter and the list change together.
 */
using System;
using System.Collections.Generic;

namespace DDFCreator.HelpClass
{
    public class KeyClass
    {
        static Int64 keyNumber = 0;
        static List<Int64> releasedKeys = new List<Int64>();

        Int64 myKey = 0;

        public KeyClass()
        {
            // der Finalizer gibt Schlüssel auf seinem eigenen Thread frei
            lock (releasedKeys)
            if (releasedKeys.Count == 0)
            {
                this.myKey = keyNumber;
                keyNumber++;
            }
            else
            {
                this.myKey = releasedKeys[0];
                releasedKeys.RemoveAt(0);
            }

        }

        ~KeyClass()
        {
            lock (releasedKeys)
            releasedKeys.Add(this.myKey);
        }

    }
}
