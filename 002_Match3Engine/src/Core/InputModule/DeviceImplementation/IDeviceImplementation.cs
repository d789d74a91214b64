namespace Core.InputModule.DeviceImplementation
{
    /// <summary>
    /// Polls one kind of input device once a frame.
    /// </summary>
    public interface IDeviceImplementation
    {
        void Handle();
    }
}
