/*
 * Plays a particle effect for a set time inside a cutscene. Start builds the spawn position,
 * creates the particle through GameController, caches it in StorageController and records the end
 * time. Update checks the clock each frame and, once the end time has passed, removes the particle
 * by particleName and finishes the node.
 */
using System;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup("Particles")]
  public class AddParticlePlayOnceNode : ParticleNode
  {
    public string particlePrefabName;
    public string particleName;
    public float positionx;
    public float positiony;
    public float positionUp;
    public float duration;
    float _endTime;
    Vector3 _particlePosition;

    public override void Start()
    {
      base.Start();
      // positionUp becomes the Y axis and positiony becomes the Z axis, so positionx 1, positiony
      // 2 and positionUp 3 spawn the particle at (1, 3, 2).
      this._particlePosition = new Vector3(this.positionx, this.positionUp, this.positiony);
      this.AddParticle();
      this._endTime = Time.time + this.duration;
    }

    public override void ForceFinish()
    {
      base.ForceFinish();
      // Removes the particle when the node is force-finished.
      MonoSingleton<GameController>.Instance.RemoveParticleFromScene(this.particleName);
    }

    public override void Finish()
    {
      base.Finish();
      // A skipped stage finishes a running node early, so the particle goes with it.
      MonoSingleton<GameController>.Instance.RemoveParticleFromScene(this.particleName);
    }

    public override  void Update()
    {
      base.Update();
      // The check is >=, so the node keeps running up to and including the end time and finishes
      // on the first frame after Start time plus duration.
      if (this._endTime >= Time.time)
        return;
      MonoSingleton<GameController>.Instance.RemoveParticleFromScene(this.particleName);
      this.Finish();
    }

    void AddParticle()
    {
      // When no prefab name is set, particleName is used as the prefab key. The created instance
      // is always looked up by particleName, not by the key.
      string prefabKey = this.particlePrefabName;
      if (string.IsNullOrEmpty(this.particlePrefabName))
        prefabKey = this.particleName;
      MonoSingleton<GameController>.Instance.CreateParticleInScene(prefabKey, new Vector3(this._particlePosition.x, this._particlePosition.y, this._particlePosition.z), Vector3.zero);
      BaseParticle particleByName = MonoSingleton<GameController>.Instance.GetParticleByName(this.particleName);
      if (particleByName == null)
      {
        Debug.Log("particle: null");
      }
      else
      {
        MonoSingleton<StorageController>.Instance.AddParticlesInCache(particleByName);
      }
    }
  }
}
