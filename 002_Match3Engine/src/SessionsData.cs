/*
 * Save section with two WebGL session properties; its Update does nothing.
 */
using System;

[Serializable]
public class SessionsData : BaseData
{
    public string WebGLLastSessionId { get; set; }

    public int WebGLLastSaveTime { get; set; }

    public override void Update()
    {
    }
}
