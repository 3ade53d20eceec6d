/// <summary>
/// Names for the indices of EnemyObjectManager._objects.
/// </summary>
public static class EnemyActionDirector
{
    public enum ENEMY_KIND
    {
        HARPY_FEATHER = 2,
    }
}
