namespace TekkyonGirl
{
public enum CTRL_DEVICE
{
    NOTHING,
    KEYBOARD,
    PAD0,
    PAD1,
    PAD2,
    PAD3,
}

public enum CTRL
{
    DUP,        // ↑
    DDOWN,      // ↓
    DLEFT,      // ←
    DRIGHT,     // →
    START,      // ＳＴＡＲＴ
    BACK,       //（マイクロソフトロゴボタン）
    LEFTSTICK,  // 左スティック押し込みボタン(LS)
    RIGHTSTICK, // 右スティック押し込みボタン(RS)
    LB,         // LB
    RB,         // RB
    DUMMY,      // ★
    BIG,        // BIG
    A,          // Ａボタン
    B,          // Ｂボタン
    X,          // Ｘボタン
    Y,          // Ｙボタン
    MAX
}

public enum CTRL_ANALOG   // ゲームパッドアナログスティック状態
{
    LX,         // 左スティック X成分
    LY,         // 左スティック Y成分
    RX,         // 右スティック X成分
    RY,         // 右スティック Y成分
    LT,         //  LT   左トリガー
    RT,         //  RT   右トリガー
    MAX
}
}
