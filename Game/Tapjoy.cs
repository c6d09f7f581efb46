/*
 * Declares a callback interface for sent events, plus enums for view types and banner sizes; each
 * size's Description attribute holds its pixel text.
 */
using System.ComponentModel;

public interface ITapjoyEvent {
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
}

public enum TapjoyViewType {
    OFFERWALL = 0,
    FULL_SCREEN_AD,
    DAILY_REWARD_AD,
	VIDEO_AD,
};

public enum TapjoyDisplayAdSize {
    [Description("320x50")]
    SIZE_320X50 = 0,
    [Description("640x100")]
    SIZE_640X100 = 1,
    [Description("768x90")]
    SIZE_768X90 = 2,
}
