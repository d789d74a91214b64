/*
 * Registers a shadow entry with the shared CharactersShadowController while the object is enabled.
 * Awake builds the entry from the serialized transform, scale and colour, and OnEnable and
 * OnDisable add and remove that same entry.
 */
using UnityEngine;

public class CharacterShadow : MonoBehaviour
{
    public Color _color = Color.white;
    
    public Transform _transform;
    public Vector3 _scale;
    
    private CharactersShadowController.ParticleData _data;
    private CharactersShadowController controller;
    
    private void Awake()
    {
        _data = new CharactersShadowController.ParticleData(_transform, _scale, _color);
        // The instance is read once here; if it is null at Awake, this shadow is never registered.
        controller = CharactersShadowController.instance;
    }
    
    private void OnEnable()
    {
        if (controller)
        {
            controller.AddParticle(_data);
        }
        
    }
    
    private void OnDisable()
    {
        if (controller)
        {
            controller.RemoveParticle(_data);
        }
    }
    
    /// <summary>
    /// Editor menu action that copies this object's transform, world scale and sprite colour into
    /// the fields and turns the sprite off; Awake reads them only once.
    /// </summary>
    [ContextMenu("Set Values")]
    private void SetValues()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();

        _transform = transform;
        _scale = transform.lossyScale;

        if (sprite)
        {
            _color = sprite.color;
            sprite.enabled = false;
        }
    }
}
