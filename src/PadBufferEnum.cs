/// <summary>
/// InputREW's pad buffers: three players, P1+P2 merged (PAIR), and all three merged (SUM).
/// </summary>
public enum PadBufferEnum
{
    P1 = 0,
    P2 = 1,
    P3 = 2,
    PAIR = 3,
    SUM = 4,
}
