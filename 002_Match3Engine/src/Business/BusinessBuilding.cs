/*
 * Scene component for a placed business building, holding its display state and the transform that
 * BusinessItem.Remove destroys.
 */
using UnityEngine;
using Business;

namespace Business
{
    public class BusinessBuilding : MonoBehaviour
    {
        //3 states of building
        public enum State
        {
            Disable,
            Transperent,
            Visible
        }

        //display name
        public string buildingName;
        public BusinessItem item;
        public State state;
        public Transform buildingObject;
        public Vector3 incomeBtnOffset;

        private void Start()
        {
            // Points at this object's own transform, so removing the item destroys this
            // GameObject.
            buildingObject = transform;
        }

        public void Disable()
        {
            state = State.Disable;
        }
    }
}
