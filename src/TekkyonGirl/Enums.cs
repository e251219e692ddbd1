/*
 * Declares the enums the game uses to name screen states, menu and option entries, transitions,
 * scenes, background pictures, event indices, play phases, debug items and speeds. In every enum
 * here that ends in a MAX member except EnmEvents, that member equals the count of entries before
 * it; for example, EM_MAX is 6.
 */
using Microsoft.Xna.Framework;

namespace TekkyonGirl
{
public enum ScreenState  // 画面状態
{
    TransitionOn,
    Active,
    TransitionOff,
    Hidden,
}

public enum EnmMenus
{
    EM_GAME_START,
    EM_GAME_SELECT,
    EM_MANUAL,
    EM_OPTION,
    EM_BUY,
    EM_END,
    EM_MAX
}

public enum EnmOptions
{
    EO_SOUND_ONOFF,
    EO_SOUND_VOLUME,
    EO_VIBRAT_ONOFF,
    EO_LANGUAGE,
    EO_BACK_MENU,
    EO_MAX,
}

public enum EnmTran
{
    ETT_NONE,
    ETT_IN,
    ETT_OUT
}

public enum EnmScenes
{
    ES_NONE,
    ES_GAME_TOP,
    ES_GAME_MENU,
    ES_GAME_EVENT,
    ES_GAME_PLAY,
    ES_GAME_OVER,
    ES_GAME_SELECT,
    ES_GAME_MANUAL,
    ES_GAME_OPTION,
    ES_MAX
}

public enum EnmBGPicts
{
    EB_OPENING,
    EB_EVENT_1,
    EB_EVENT_2,
    EB_EVENT_3,
    EB_EVENT_4,
    EB_PLAYING,
    EB_ENDING,
    EB_MAX
}

public enum EnmEvents
{
    EE_TUTORIAL  =  0,
    /// <summary>
    /// Each value adds a step and one to the previous value, giving 22, 28, 35, 41, 49 and 56, and
    /// EE_MAX is 74.
    /// </summary>
    EE_STAGE_1   = EE_TUTORIAL +21+1,
    EE_STAGE_2   = EE_STAGE_1  +5+1,
    EE_STAGE_3   = EE_STAGE_2  +6+1,
    EE_STAGE_4   = EE_STAGE_3  +5+1,
    EE_STAGE_5   = EE_STAGE_4  +7+1,
    EE_ENDING    = EE_STAGE_5  +6+1,
    EE_MAX       = EE_ENDING   +17+1
}

public enum EnmPlays
{
    EP_GAME_SETS,
    EP_GAME_PLAY,
    EP_GAME_CLEAR,
    EP_GAME_RESULT,
    EP_GAME_PAUSE,
    EP_GAME_MISS,
    EP_GAME_OVER,
    EP_NEXT_STAGE,
    EP_MAX
}

public enum EnmDebug
{
    ED_STAGE,
    ED_ENEMY,
    ED_WAVE,
    ED_WIGS,
    ED_SPEED,
    ED_RESET,
    ED_PLAY,
    ED_MAX
}

public enum EnmSpeed
{
    ETT_SLOW,
    ETT_QUICK,
}
}
