/*
 * Inspector-edited display settings for parameters: name, decimal places, unit localization key
 * and whether to show units. There is one general list and one list for the upgrade screen, and a
 * lookup by name searches the upgrade-screen list.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class ParameterViewDescription : MonoBehaviour
    {
        [Serializable]
        public class ParameterView
        {
            public string name;
            public int decimalPlaces;
            public string localizeKeyUnit;
            public bool displayUnits = true;
            
            /// <summary>
            /// Lazy waits to call BundleKey.ValueOf until the key is first read, because Unity's
            /// serializer fills in name only after the constructor has run. The result is then
            /// cached, so changing name afterwards leaves the key as it was.
            /// </summary>
            [NonSerialized]
            private readonly Lazy<BundleKey> _key;
            public BundleKey CustomParameterKey => _key.Value;

            public ParameterView()
            {
                _key = new Lazy<BundleKey>(() => BundleKey.ValueOf(name));
            }
        }

        [SerializeField]
        private List<ParameterView> parameters;
        public IReadOnlyList<ParameterView> Parameters => parameters;

        [SerializeField]
        private List<ParameterView> upgradeScreenParameters;
        public IReadOnlyList<ParameterView> UpgradeScreenParameters => upgradeScreenParameters;

        /// <summary>
        /// Scans the list in order and returns the first entry whose name equals key, using ordinal
        /// string equality. If none matches it returns false and sets parameterView to null.
        /// </summary>
        public bool TryGetUpgradeScreenParameterView(string key, out ParameterView parameterView)
        {
            foreach (var upgradeScreenParameter in upgradeScreenParameters)
            {
                if (upgradeScreenParameter.name == key)
                {
                    parameterView = upgradeScreenParameter;
                    return true;
                }
            }

            parameterView = null;
            return false;
        }
    }
}
