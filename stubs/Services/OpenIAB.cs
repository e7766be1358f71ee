// Stand-in for the OpenIAB billing plug-in: OpenIABEventManager and OpenIAB; the store never charges.
using System;
using UnityEngine;

public class OpenIABEventManager : MonoBehaviour {
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    void Awake() { DontDestroyOnLoad(gameObject); }

    internal static void Answer(string sku, bool paid) {
        if (paid) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku); }
        else if (purchaseFailedEvent != null) purchaseFailedEvent("unpaid");
    }
}

public static class OpenIAB {
    static bool answerPaid;

    // Only tests switch the store to answering paid.
    public static void SetAnswerPaidForTests(bool paid) { answerPaid = paid; }

    public static void purchaseProduct(string sku) {
        Debug.Log(string.Format("[Billing] purchase \"{0}\" requested: {1}", sku, answerPaid ? "paid" : "unpaid"));
        OpenIABEventManager.Answer(sku, answerPaid);
    }
}
