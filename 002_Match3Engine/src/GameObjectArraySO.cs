/*
 * Concrete GameObject array asset that the editor's Create menu can make.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/ArraySO/GameObject", order = 100)]
public class GameObjectArraySO : ArraySO<GameObject>
{
    
}
