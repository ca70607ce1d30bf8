using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Setting
{
    public class SComponent : MonoBehaviour
    {
        [HideInInspector]
        public string ItemName_Code;
        [HideInInspector]
        public Commit Commit;
        [HideInInspector]
        public int Height;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public virtual void UpdateText()
        {

        }
    }
}
