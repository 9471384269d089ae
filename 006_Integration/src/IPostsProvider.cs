/// <summary>
/// Supplies the file-system path used as the cache location for posts.
/// </summary>
public interface IPostsProvider 
{
    string GetPostsCachePath();
}
