/*
 * Names the update loops an effect may run in, from Update to SlowUpdate.
 */
namespace MovementEffects
{
    public enum Segment
    {

        Update,


        FixedUpdate,


        LateUpdate,


        SlowUpdate
    }
}
