// Stand-in for Unity's Android bridge (UnityEngine) and for the game's Android activity behind
// "com.unity3d.player.UnityPlayer".currentActivity. The activity records every call. It answers
// "PopGiftDialog" as the game's activity does; "jifei" is billing, which is not reached here: it
// answers unpaid, and only a test's own call may set paid. The ad calls only record.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public virtual void Call(string methodName, params object[] args)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) => (T)(object)AndroidActivity.current;
    }

    public class AndroidActivity : AndroidJavaObject
    {
        public static readonly AndroidActivity current = new AndroidActivity();
        public static readonly List<string> calls = new List<string>();
        public static bool paid;

        public override void Call(string methodName, params object[] args)
        {
            calls.Add(string.Join(" ", methodName, string.Join(" ", args)).Trim());
            if (methodName == "PopGiftDialog") UnitySendMessage("UI Root", "PopGiftDialog", "");
            if (methodName == "jifei" && paid) UnitySendMessage("UI Root", "AddMeat", (string)args[0]);
        }

        /// <summary>The activity's way back into the game: the message arrives on the next frame.</summary>
        static void UnitySendMessage(string target, string method, string arg) => Engine.Post(target, method, arg);
    }
}
