/// <summary>
/// Abstract contract for a sync backend: it reports login and lock state, and runs login, logout
/// and sync operations that deliver their results through the two delegates. It also holds a shared
/// static array of path fragments named ignoreSync.
/// </summary>
public abstract class SyncManagerProvider
{
    public delegate void LoginOperationFinished(bool succeeded);
    public delegate void SyncOperationFinished(int succeeded, int failed, string failedMessage);

    public abstract bool IsLogged();
    public abstract bool IsLocked();
    public abstract void Login(LoginOperationFinished callback);
    public abstract void Logout(LoginOperationFinished callback);
    public abstract void Sync(SyncOperationFinished callback, string baseFolder = null);

    public static string[] ignoreSync = { "/Samples/", "/VelroTraProjects/", "/HiddenProjects/", "/.HiddenProjects/", "/Exemplos/",
        "/Tutorial_F", "/Training_SessionsCollection", "/Colecao_SessoesTreinamento", "/JohanCruyff_Filosofia", "/JohanCruyff_Philosophy" };
}
