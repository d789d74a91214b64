/*
 * Assigns material to the skinned mesh when the skin is shown. ForceSetSkin does not toggle the
 * object, while SetSkin uses the base toggle.
 */
using UnityEngine;
using DG.Tweening;

public class BuildingSkinMeshMaterialComponent : BuildingSkinComponent
{
	public Material material;
	public SkinnedMeshRenderer targetSkinnedMeshRenderer;

	public override void ForceSetSkin(bool value)
	{
		if (value)
		{
			targetSkinnedMeshRenderer.material = material;
		}
		OnComplete();
	}

	public override void SetSkin(bool value)
	{
		if (value)
		{
			targetSkinnedMeshRenderer.material = material;
		}
		base.SetSkin(value);
	}
}
