namespace AGE_Engine3D
{
    /// <summary>
    /// Scene graph objects implement this to advance their state once per frame.
    /// </summary>
    public interface IUpdate
    {
        /// <summary>
        /// Add a Update method for each object in the scene graph
        /// </summary>
        /// <param name="DeltaTime">Time Step Between Frames</param>
        void Update(float DeltaTime);
    }
}
