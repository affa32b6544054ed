// Stand-in for the phone's SDK and vibrator behind AndroidJavaClass and AndroidJavaObject.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // What the phone's billing says was paid; only tests set it.
        public static float PaidAmount;

        internal string kind;

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        // Prints the call and answers as the phone does; callbacks reach the object InlandSdk next frame.
        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("[" + kind + "] " + methodName + "(" + string.Join(", ", args) + ")");
            object arg = args.Length > 0 ? args[0] : null;
            object answer = null;
            switch (methodName)
            {
                case "getInstance":
                    answer = new AndroidJavaObject { kind = kind };
                    break;
                case "includeAD":
                case "showState":
                case "showMarket":
                case "showBuy":
                case "showLogin":
                case "showADTip":
                    answer = true;
                    break;
                case "hasAwardVideoAD":
                    answer = 3;
                    break;
                case "openAwardVideoAD":
                    Send("ShowAwardVideoCallBack", arg, "AwardVideoClose");
                    answer = true;
                    break;
                case "getPayAmount":
                    answer = PaidAmount;
                    break;
                case "getNoAdAmount":
                    answer = 6f;
                    break;
                case "pay":
                    Send("OnPurchaseFailed", "unpaid");
                    break;
                case "useCDKEY":
                    Send("UseRedemptionFailed", "invalid code");
                    break;
                case "gotoMarket":
                    Send("GotoMarketCallBack", string.Empty);
                    break;
                case "getStandardTime":
                    answer = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    break;
                case "exit":
                    Application.Quit();
                    break;
            }
            // A method not listed answers default(T) after logging, where Unity's Call on a Java
            // method that does not exist throws.
            return answer is T t ? t : default(T);
        }

        static void Send(string method, object arg, string then = null)
        {
            Engine.Later(() =>
            {
                GameObject sdk = GameObject.Find("InlandSdk");
                if (sdk != null)
                {
                    sdk.SendMessage(method, arg);
                    if (then != null)
                    {
                        sdk.SendMessage(then, arg);
                    }
                }
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            kind = className == "com.plugins.unity.vibrator.VibratorActivity" ? "vibrator" : "sdk";
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Call<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            // fieldName is ignored: every field reads as a new object of this class's kind, while
            // Unity returns the named static Java field.
            return (T)(object)new AndroidJavaObject { kind = kind };
        }
    }
}
