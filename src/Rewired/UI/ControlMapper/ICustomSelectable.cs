/*
 * Contract for selectables in Rewired's ControlMapper: a sprite, color and trigger for the
 * highlighted-while-disabled state, four per-direction autoNav flags, and a CancelEvent alongside
 * ICancelHandler's cancel callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Rewired.UI.ControlMapper {
    public interface ICustomSelectable : ICancelHandler {

        UnityEngine.Sprite disabledHighlightedSprite { get; set; }
        Color disabledHighlightedColor { get; set; }
        string disabledHighlightedTrigger { get; set; }

        bool autoNavUp { get; set; }
        bool autoNavDown { get; set; }
        bool autoNavLeft { get; set; }
        bool autoNavRight { get; set; }

        event UnityAction CancelEvent;
    }

}
