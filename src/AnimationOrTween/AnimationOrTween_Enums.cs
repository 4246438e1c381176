/*
 * Declares enums for trigger events, play direction and enable or disable rules; Direction and
 * DisableCondition both use -1, 0 and 1, so the sign marks reverse or forward.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse
    }
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState
    }
    public enum DisableCondition
    {
        /// <summary>
        /// Shares its -1 and 1 values with Direction's Reverse and Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1
    }
}
