using System.Collections;

namespace Match3Engine.Explosions
{
    /// <summary>
    /// Explosion instruction.
    /// </summary>
    public interface IExplosionInstruction
    {
        /// <summary>
        /// Do the specified center.
        /// </summary>
        /// <param name="center">Center.</param>
        IEnumerator Do(Slot center);
    }
}
