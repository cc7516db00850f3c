// Stand-in for the PayBuild billing service. It answers unpaid: Pay logs the request and never
// calls back. Only a test's own call to SetPaidForTest switches it to paid, after which Pay calls
// back with a result string.
using System;
using UnityEngine;

namespace PayBuild
{
    public class PayBuildPayManage
    {
        static PayBuildPayManage instance;
        public static PayBuildPayManage Instance { get { return instance ?? (instance = new PayBuildPayManage()); } }

        bool paid;

        /// <summary>For tests only: makes every later payment succeed.</summary>
        public void SetPaidForTest() { paid = true; }

        public void Pay(int payIndex, Action<string> callback)
        {
            Debug.Log("PayBuild: pay request " + payIndex + (paid ? ": paid" : ": unpaid, no answer"));
            if (paid && callback != null) callback("paid:" + payIndex);
        }
    }
}
