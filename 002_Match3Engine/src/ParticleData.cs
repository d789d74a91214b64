/*
 * Save section for scene particles, keyed by ParticleName. LoadAllCharacters rebuilds the list
 * from every live particle. Update refreshes saved records from live particles of the same name.
 * Apply spawns, through GameController, any saved particle that is not live in the scene.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;
using System;

[Serializable]
public class ParticleData : BaseData
{
    [Serializable]
    public class SParticle
    {
        public string ParticleName;
        public string PrefabName;
        public Vector3 Position;
        public Vector3 Rotation;
    }

    public List<SParticle> particles = new List<SParticle>();
    public override void Update()
    {
        foreach (var particle in particles)
        {
            // A name with no live particle leaves its saved record unchanged, because the helper
            // returns on null.
            var gameParticle = MonoSingleton<GameController>.Instance.GetParticleByName(particle.ParticleName);
            UpdateSaveParticleByGameParticle(particle, gameParticle);
        }
    }

    public void UpdateSaveParticleByGameParticle(SParticle saveParticle, BaseParticle gameParticle)
    {
        if (gameParticle == null)
            return;
        saveParticle.Position = gameParticle.GetPosition();
        saveParticle.Rotation = gameParticle.GetRotation();
        // The live object's name becomes the prefab name that Apply later spawns from.
        saveParticle.PrefabName = gameParticle.gameObject.name;
        saveParticle.ParticleName = gameParticle.ParticleName;
    }

    public void LoadAllCharacters()
    {
        // Rebuilt from scratch, so records for particles no longer in the scene are dropped.
        particles.Clear();
        var pairs = MonoSingleton<GameController>.Instance.GetAllParticles();
        foreach (var pair in pairs)
        {
            if(pair.Value == null)
                continue;
            
            var saveParticle = new SParticle();
            UpdateSaveParticleByGameParticle(saveParticle, pair.Value);   
            particles.Add(saveParticle);
        }
    }

    public override void Apply()
    {
        var sceneParticles = MonoSingleton<GameController>.Instance.GetAllParticles();
        for (int i = 0; i < particles.Count; i++)
        {
            SParticle particle = particles[i];
            // A saved name that matches a live, non-null particle is not spawned again.
            if (sceneParticles.ContainsKey(particle.ParticleName) && sceneParticles[particle.ParticleName] != null)
                continue;
            // Spawn logging happens only when the general settings have DebugMode on.
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogFormat("Spawning {0}", particle.ParticleName);
            }
            string prefabName = particle.PrefabName;
            // Records without a prefab name fall back to their particle name for spawning.
            if (string.IsNullOrEmpty(particle.PrefabName))
            {
                prefabName = particle.ParticleName;
            }
            MonoSingleton<GameController>.Instance.CreateParticleInScene(prefabName, particle.Position, particle.Rotation);
        }
    }
}
