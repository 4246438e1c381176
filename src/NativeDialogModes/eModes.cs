/*
 * Names the two dialog modes: web view and fast-app-switch share.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE,
        FAST_APP_SWITCH_SHARE_DIALOG
    };
}
