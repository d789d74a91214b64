namespace Match3Engine.Explosions
{
    /// <summary>
    /// Explosion radius.
    /// </summary>
    public struct ExplosionRadius
    {
        /// <summary>
        /// A default ExplosionRadius has both radii at zero.
        /// </summary>
        public int radiusA;
        public int radiusB;
    }
}
