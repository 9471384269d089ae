/// <summary>
/// The native writer's status numbers (AVAssetWriterStatus); the others arrive by cast.
/// </summary>
public enum AVWriterStatus
{
    AVAssetWriterStatusUnknown = 0
}
