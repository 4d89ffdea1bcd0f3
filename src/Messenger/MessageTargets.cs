/*
 * These are the message interfaces that components implement to receive notifications. Each one
 * extends ISystemMessageTarget, which extends Unity's IEventSystemHandler, the constraint
 * ExecuteEvents needs to deliver a call to every component on an object that implements an
 * interface. The interfaces are spread over several namespaces but share that one root, so a
 * sender reaches all of them the same way. They hold no state: each method is a notification, and
 * its parameters carry the value that changed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Messenger
{
    /// <summary>
    /// Marker for everything SystemMessenger can send to; each message interface extends it.
    /// </summary>
    public interface ISystemMessageTarget : IEventSystemHandler
    {
    }

    public interface IAlarmMessageTarget : ISystemMessageTarget
    {
        void AlarmDefused();
        void WrongWire();
        void PaneRemoved();
    }

    public interface IKnobMessageTarget : ISystemMessageTarget
    {
        /// <summary>
        /// This has the same name as INumberMessageTarget's method but takes an extra resetting
        /// flag, so a component implementing both interfaces needs both overloads.
        /// </summary>
        void OnCurrentlySelectedChanged(int selected, bool resetting);
        void Reset();
        void Rotating();
    }

    public interface INumberMessageTarget : ISystemMessageTarget
    {
        void OnCurrentlySelectedChanged(int selected);
    }

    public interface ISafeMessageTarget : ISystemMessageTarget
    {
        void SafeUIActive(bool active);
        void PanelUIActive(bool active);
        void SafeUnlocked();
    }

    public interface ISafeParcelMessageTarget : ISystemMessageTarget
    {
        void ParcelTapped();
    }

    public interface ITimerManagerMessageTarget : ISystemMessageTarget
    {
        void TimerStarted(float seconds);
        void TimerChanged(float seconds);
        void TimerExpired();
        void TimerPaused();
    }

    public interface ILivesManagerMessageTarget : ISystemMessageTarget
    {
        void LivesChanged(int lives);
        void LivesSystemActive(bool active, int lives);
    }

    public interface ISceneManagerMessageTarget : ISystemMessageTarget
    {
        void SwitchToGyro();
        void RepositionAR();
    }

    public interface IPlinthMessageTarget : ISystemMessageTarget
    {
        void LoveHit();
        void HateHit();
        void LoveUnhit();
        void HateUnhit();
    }

    public interface IPlinthUIMessageTarget : ISystemMessageTarget
    {
        void LoveConfirmed();
        void HateConfirmed();
    }

    public interface IDoorMessageTarget : ISystemMessageTarget
    {
        void DoorOpen();
    }

    public interface IHandleMessageTarget : ISystemMessageTarget
    {
        void HandleOpen();
    }
}

namespace ARKitMessages
{
    public interface IARMessageTarget : Messenger.ISystemMessageTarget
    {
        void OnPlaneHit(Vector3 position);
        void OnPlaneRaycasted(Vector3 position);
    }
}

namespace ProjectileMessages
{
    public interface IProjectileMessageTarget : Messenger.ISystemMessageTarget
    {
        void OnParcelHit();
    }
}

namespace LockMessages
{
    public interface ILockMessageTarget : Messenger.ISystemMessageTarget
    {
        void Unlocked();
        /// <summary>
        /// ILockMessageTarget and IKnobMessageTarget both declare Reset with no parameters, so one
        /// public Reset in a class that implements both serves both messages unless one of them is
        /// implemented explicitly.
        /// </summary>
        void Reset();
        void Accepted();
    }
}

namespace UIMessages
{
    public interface ISafeUIMessageTarget : Messenger.ISystemMessageTarget
    {
        void JoypadSwipe(float height, float rotation);
        void JoypadSwipeEnd();
    }
}
