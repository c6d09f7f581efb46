using UnityEngine;
using System.ComponentModel;

public interface ITapjoyEvent {
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
}

/// <summary>
/// m_PaymentType and m_MerchandiseType use the global ItemType, not GlobalConsts.ItemType.
/// </summary>
public struct PurchaseInfo {
	public int m_Result;
    public ItemType m_PaymentType;
    public int m_PaymentAmount;

    public ItemType m_MerchandiseType;
    public int m_MerchandiseAmount;

    public string m_PaymentTypeName;
    public string m_MerchandiseTypeName;
};

public enum TapjoyViewType {
    OFFERWALL = 0,
    FULL_SCREEN_AD,
    DAILY_REWARD_AD,
	VIDEO_AD,
};

/// <summary>
/// The Description attribute holds the size string for each value, so renaming a member does not
/// change that string.
/// </summary>
public enum TapjoyDisplayAdSize {
    [Description("320x50")]
    SIZE_320X50 = 0,
    [Description("640x100")]
    SIZE_640X100 = 1,
    [Description("768x90")]
    SIZE_768X90 = 2,
}

public enum ChangeCoolTimeKeyCategoryType {
	ITEM_ID = 1,
	EXPIRE_TIME = 2,
}

/// <summary>
/// Member names are lower case, so member name text matches them only in that case.
/// </summary>
public enum iTweenFSMType { all, move, rotate, scale, shake, position, value, look }

namespace AnimationOrTween
{
    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward are -1 and 1, so a direction can be flipped by negating it; Toggle
        /// is 0.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
    public enum DisableCondition
    {
        /// <summary>
        /// These share the sign convention of Direction: -1 with reverse, 1 with forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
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
        OnSelectFalse,
    }
}
