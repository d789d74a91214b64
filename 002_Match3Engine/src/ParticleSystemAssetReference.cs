/*
 * Sets a Material resolved through GetAssetObject as the shared material of the
 * ParticleSystemRenderer on the same object; Clear hands the current material to AddSource and
 * then unsets it.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class ParticleSystemAssetReference : BaseAssetReference
{
    public override void Clear()
    {
        var particle = GetComponent<ParticleSystemRenderer>();
        if (particle != null && particle.sharedMaterial)
        {
            AddSource(particle.sharedMaterial);
            particle.sharedMaterial = null;
        }
    }

    public override AssetType GetAssetType()
    {
		return AssetType.ParticleSystem;
    }

    public override void LoadObject()
	{
		var particle = GetComponent<ParticleSystemRenderer>();
		if (particle == null)
		{
			Debug.LogError("particleSystemRenderer component is null");
			return;
		}

		// A missing material logs an error and leaves the renderer's existing material untouched.
		var material = GetAssetObject<Material>();
		if (material == null)
		{
			Debug.LogError("material is null", gameObject);
			return;
		}
		particle.sharedMaterial = material;
	}

	public override bool NeedLoad()
	{
		return true;
	}
}
