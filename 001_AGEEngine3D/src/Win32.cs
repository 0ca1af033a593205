namespace AGE_Engine3D
{
    /// <summary>
    /// Window class styles that OpenGLViewWindow asks for.
    /// </summary>
    public static class Win32
    {
        public const int CS_VREDRAW = 0x0001;
        public const int CS_HREDRAW = 0x0002;
        public const int CS_OWNDC = 0x0020;
    }
}
