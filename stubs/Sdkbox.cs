/*
 * Stand-in for the Sdkbox in-app purchase SDK and the store's billing behind it. The billing
 * stand-in answers unpaid: every purchase fails and nothing is bought; restore finds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sdkbox
{
    public class IAP : MonoBehaviour
    {
        public List<ProductDescription> androidProducts = new List<ProductDescription>();

        public void purchase(string name)
        {
            sdkbox_iap_purchase(name);
        }

        public void restore()
        {
            Debug.Log("[IAP] restore: the store holds no purchases");
        }

        public static void sdkbox_iap_purchase(string name)
        {
            Debug.Log("[IAP] purchase of " + name + " failed: the store answered unpaid");
        }
    }
}
