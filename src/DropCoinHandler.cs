/*
 * A clickable coin whose physics stays frozen until a click drops it: it subscribes to the static
 * lock and unlock events of MiniGameDropCoinHandler, announces each drop through OnDropCoin, and
 * ReinitCoin returns it to the position saved in Awake, ready to drop again.
 */
using UnityEngine;

public class DropCoinHandler : MonoBehaviour {

    bool started = false;
    bool canDrop = true;

    public static System.Action<DropCoinHandler> OnDropCoin;

    Vector3 start_position = Vector3.zero;

    void Awake () {
        MiniGameDropCoinHandler.LockCoins += LockCoin;
        MiniGameDropCoinHandler.UnlockCoins += UnlockCoin;

        // LockCoin freezes the rigidbody and clears canDrop; setting canDrop back afterwards
        // leaves the coin frozen yet clickable.
        canDrop = false;
        LockCoin();
        canDrop = true;

        start_position = transform.localPosition;
    }

    void LockCoin() {
        // A coin that is already falling ignores later locks.
        if (started)
            return;

        canDrop = false;
        rigidbody.Sleep();
        rigidbody.useGravity = false;
    }

    void UnlockCoin() {
        canDrop = true;
        rigidbody.Sleep();
        rigidbody.useGravity = false;
    }

    void OnClick() {
        if (!canDrop || started)
            return;

        started = true;

        if (OnDropCoin != null)
            OnDropCoin(this);

        rigidbody.useGravity = true;
        rigidbody.WakeUp();

        gameObject.active = false;
        gameObject.active = true;
    }

    internal void ReinitCoin() {
        started = false;

        UnlockCoin();

        transform.localPosition = start_position;
        transform.localEulerAngles = Vector3.zero;

        TweenAlpha.Begin(gameObject, 0.4f, 1f);
    }

    void OnDestroy () {
        MiniGameDropCoinHandler.LockCoins -= LockCoin;
        MiniGameDropCoinHandler.UnlockCoins -= UnlockCoin;
    }
}
