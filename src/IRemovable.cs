/// <summary>
/// An obstacle on the tower (orb, wall, spike) that can be taken off the floor.
/// </summary>
public interface IRemovable
{
    void Remove();
}
