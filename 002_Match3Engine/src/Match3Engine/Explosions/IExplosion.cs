using System.Collections;

namespace Match3Engine.Explosions
{
    /// <summary>
    /// Interface for classes with simple explosion reaction resposibility
    /// </summary>
    public interface IExplosion
    {
        /// <summary>
        /// Do the specified bomb context.
        /// </summary>
        /// <param name="context">Bomb context.</param>
        IEnumerator Do(Bomb context);
    }
}
