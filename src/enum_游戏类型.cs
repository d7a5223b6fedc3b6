/// <summary>
/// 关卡的游戏类型
/// </summary>
public enum enum_游戏类型
{
    弹琴,
    调频率,
    麦克风唱音符,
    敲节奏,
    听音排列波形,
    多音琴,
    混合音选单音,
    语音识别
}

/// <summary>
/// 关卡的游戏状态
/// </summary>
public enum enum_游戏状态
{
    调试,
    等待用户点击试听,
    评分
}
