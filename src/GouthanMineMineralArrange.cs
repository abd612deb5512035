/// <summary>
/// Places one mineral in a mine using a mine id, an arrangement id and a mineral id, together with
/// a position and a rotation.
/// </summary>
public class GouthanMineMineralArrange
{
    /// <summary>
    /// Position and rotation each arrive as three floats in X, Y, Z order; because the arguments
    /// share types, the compiler cannot catch swapped values.
    /// </summary>
    public GouthanMineMineralArrange(int nMineId, int nArrangeId, int nMineralId, float fXPosition, float fYPosition, float fZPosition, float fXRotation, float fYRotation, float fZRotation)
    {
        MineId = nMineId;
        ArrangeId = nArrangeId;
        MineralId = nMineralId;
        XPosition = fXPosition;
        YPosition = fYPosition;
        ZPosition = fZPosition;
        XRotation = fXRotation;
        YRotation = fYRotation;
        ZRotation = fZRotation;
    }

    public int MineId { get; private set; }
    public int ArrangeId { get; private set; }
    public int MineralId { get; private set; }
    public float XPosition { get; private set; }
    public float YPosition { get; private set; }
    public float ZPosition { get; private set; }
    public float XRotation { get; private set; }
    public float YRotation { get; private set; }
    public float ZRotation { get; private set; }
}
