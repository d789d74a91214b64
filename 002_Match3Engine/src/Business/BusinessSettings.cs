/*
 * Editor asset listing business nodes. GetBusinessItems builds a new list with each node's
 * GetBuilding result, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Business {
    [CreateAssetMenu(menuName = "Business/BusinessSettings")]
    public class BusinessSettings : ScriptableObject {
        public List<BusinessNode> businessList = new List<BusinessNode> ();
        
        public List<BusinessItem> GetBusinessItems () {
            List<BusinessItem> result = new List<BusinessItem> ();
            
            foreach (var businessNode in businessList)
                result.Add (businessNode.GetBuilding ());

            return result;
        }
    }
}
