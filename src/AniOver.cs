/*
 * Gives each of these animation-event method names a receiver with an empty body, so calling any
 * of them by name on this object does nothing.
 */
using UnityEngine;

public class AniOver : MonoBehaviour {

    void AniGrenadeFireEnd()
    {

    }
    void AniEventCrouchEnd()
    {

    }
    void AniEventFireBegin()
    {

    }
    void AniEventFireEnd()
    {

    }
    void AniEventRPGFireEnd()
    {

    }
    void AniEventAimBegin()
    {

    }
    void AniGrenadeFire()
    {

    }
    void AniEventCrouchBegin()
    {

    }
    void AniEventReloadBegin()
    {

    }
    void AniEventReloadEnd()
    {

    }
    void AniEventRPGAimEnd()
    {

    }
    void AniGrenadeAimEnd()
    {

    }
    void AniEventDieEnd()
    {

    }
}
