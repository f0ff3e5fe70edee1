/*
 * Turns incoming string payloads into typed values (a Message enum value, a long time, an int
 * purchase id) and republishes them through C# events. Each entry point does nothing when its
 * event has no subscribers, so parsing only happens when someone listens. The object is kept
 * across scene loads.
 */
using Dev;
using System;
using UnityEngine;

public class UnityHandler : SingletonObject<UnityHandler>
{
    public bool IsDontDestroy = false;
    public bool IsDestroyGameObject = false;

    public delegate void OnHandle(Message message);
    public delegate void OnPurchaseSuccess(int id);
    public delegate void OnGetServerTime(long time);
    public delegate void OnClaim(string data);

    public event OnHandle onHandle;

    public event OnPurchaseSuccess onPurchaseSuccess;

    public event OnGetServerTime onGetServerTime;

    public event OnClaim onClaim;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Handle(string message)
    {
        if (onHandle != null)
            onHandle(GetMessage(message));
    }

    public void GetServerTime(string time)
    {
        if (onGetServerTime != null)
            onGetServerTime(long.Parse(time));
    }
    
    public void Claim(string data)
    {
        if (onClaim != null)
            onClaim(data);
    }

    /// <summary>
    /// Enum.Parse here is case-sensitive and throws ArgumentException for any name not defined in
    /// Message.
    /// </summary>
    public static Message GetMessage(string message)
    {
        return (Message) Enum.Parse(typeof (Message), message);
    }

    public void PurchaseSuccess(string id)
    {
        if (onPurchaseSuccess != null)
        {
            Log.D("UnityHandler PurchaseSuccess.........................................:" + id);
            onPurchaseSuccess(int.Parse(id));
        }
    }

    public void Clear()
    {
        // Only purchase subscribers are removed; the other three events keep theirs.
        onPurchaseSuccess = null;
    }
}
