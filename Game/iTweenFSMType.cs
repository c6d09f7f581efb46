/// <summary>
/// Tween kinds, numbered 0 (all) to 7 (look) in declaration order.
/// </summary>
public enum iTweenFSMType { all, move, rotate, scale, shake, position, value, look }
