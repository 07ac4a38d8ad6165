namespace Beast.Login
{
    public enum LoginEvent
    {
        LoginSenceLaunch,
        Login,
        LoginSuccess,
        LoginFailed,
        SnsLogin,
        SnsAuthorizationFailed,
    }
}
