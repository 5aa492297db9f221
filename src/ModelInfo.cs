/// <summary>
/// Keys of the model layers kept in GameData.Retains.
/// </summary>
public static class ModelInfo
{
    public const string CLONE_LAYER_LIPSTICK = "clone_layer_lipstick";
}
