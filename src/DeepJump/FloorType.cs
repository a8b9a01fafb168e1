namespace DeepJump
{
    /// <summary>
    /// Tile layout of a floor, one per floor prefab family (the _W wall and _B button variants
    /// share their family's layout). Effect_Controller keeps one tile blower prefab per value, in
    /// this order.
    /// </summary>
    public enum FloorType
    {
        A1,
        A2,
        B1,
        B2,
        C1,
        C2,
        D1,
        E1,
        F1
    }
}
