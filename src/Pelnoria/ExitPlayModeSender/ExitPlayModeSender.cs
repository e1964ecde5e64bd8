/*
 * Runs every subscribed handler once when this hidden, scene-persistent component is disabled,
 * then drops them all; subscribing outside the editor throws.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Pelnoria.ExitPlayModeSender
{
    [AddComponentMenu("")]
    public class ExitPlayModeSender: MonoBehaviour
    {
        public static event System.Action ExitPlayMode
        {
            add
            {
                if(!Application.isEditor)
                    throw new NotSupportedException(Strings.ExitPlayModeSender);

                // A handler already in the invocation list is skipped, so it fires once per Send.
                if(_ExitPlayMode == null || !_ExitPlayMode.GetInvocationList().Contains(value))
                   _ExitPlayMode += value;
            }
            remove{ _ExitPlayMode -= value; }
        }

        private static event System.Action _ExitPlayMode;
        private static void Send()
        {
            _ExitPlayMode?.Invoke();
            // Clearing after invoking means subscribers must subscribe again to hear a later
            // disable.
            _ExitPlayMode = null;
        }

        private void Awake()
        {
            // Loading a new scene leaves this component enabled, so it does not trigger Send.
            DontDestroyOnLoad(gameObject);
            gameObject.hideFlags = HideFlags.HideInHierarchy;
        }

        private void OnDisable() => Send();
    }

    public static class Strings
    {
        public static readonly string ExitPlayModeSender = $"{nameof(ExitPlayModeSender)} is not supported outside of Unity editor.";
    }
}
