/*
 * Turns file links delivered by a native macOS bridge into opened-file events for subscribers. The
 * constructor stores itself as the static last instance and registers a static callback, so each
 * link from the bridge reaches the most recently built provider. A link that arrives before any
 * handler is subscribed is parked in static state and replayed when a handler is added. Each link
 * has its file scheme removed, is URL-unescaped and is opened through StandaloneFileHelpers.
 */
using System;
using System.Runtime.InteropServices;
using FenriRio.UniversalFileAssociation.Data;
using UnityEngine;

namespace FenriRio.UniversalFileAssociation.Providers {
    public class MacFileProvider : IFileProvider {
        private readonly bool _isSteamBuild;
        private bool _receivedDataFromLib = false;
        private static string _lastLink;
        private static MacFileProvider _lastInstance;

        [DllImport("__Internal", EntryPoint = "UFALinker_RegisterCallback")]
        private static extern void UFALinker_RegisterCallback(UniversalFileAssociationCallback callback);

        /// <summary>
        /// Static so it can be handed to native code in ahead-of-time compiled players; it forwards
        /// to _lastInstance, which the constructor sets before registering.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(UniversalFileAssociationCallback))]
        private static void OnCompletionCallback(string link) {
            _lastInstance.OnLinkReceived(link);
        }

        public MacFileProvider(bool isSteamBuild) {
            _isSteamBuild = isSteamBuild;
            _lastInstance = this;
            Initialize();
        }

        public bool Initialize() {
            try {
                UFALinker_RegisterCallback(OnCompletionCallback);
            }
            catch (TypeLoadException) {
                // No native bridge in this player: links can only arrive through OnCompletionCallback.
                return false;
            }
            return true;
        }

        #region FileReceived

        private event Action<FileInformation> _fileReceived;

        public event Action<FileInformation> FileReceived {
            add {
                _fileReceived += value;
                // Only a link parked while no handler existed is replayed; clearing the link and
                // flag stops later subscribers from receiving it again.
                if (!_receivedDataFromLib) return;
                OnLinkReceived(_lastLink);
                _lastLink = null;
                _receivedDataFromLib = false;
            }
            remove {
                _fileReceived -= value;
            }
        }
        #endregion

        public void PollInfoAfterPause() {}

        private void OnLinkReceived(string lastLink) {
            var handler = _fileReceived;
            if (handler != null) {
                // Outside Steam builds, an empty or null link is dropped; Steam builds pass it on.
                if (!string.IsNullOrEmpty(lastLink) || _isSteamBuild && string.IsNullOrEmpty(lastLink)) {
                    if (lastLink != null && lastLink.Contains("file://")) {
                        lastLink = lastLink.Replace("file://", string.Empty);
                    }
                    try {
                        var info = StandaloneFileHelpers.GetFileInformation(WWW.UnEscapeURL(lastLink));
                        handler(info);
                    }
                    catch (Exception e) {
                        Console.WriteLine(e);
                    }
                }
            }
            else {
                _receivedDataFromLib = true;
                _lastLink = lastLink;
            }
        }
    }
}
