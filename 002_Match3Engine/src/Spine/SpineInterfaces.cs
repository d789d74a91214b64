/*
 * Spine contracts for updatables, for constraints that add an Order, and for a texture loader.
 */
namespace Spine
{
    public interface IUpdatable
    {
        void Update();
    }

    public interface IConstraint : IUpdatable
    {
        int Order { get; }
    }

    public interface TextureLoader
    {
        void Load(AtlasPage page, string path);
        void Unload(object texture);
    }
}
