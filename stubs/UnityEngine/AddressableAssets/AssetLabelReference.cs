// Stand-in for UnityEngine.AddressableAssets.AssetLabelReference: a serialized reference to an Addressables label.
using System;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetLabelReference
    {
        [SerializeField] private string m_LabelString = string.Empty;

        public string labelString
        {
            get => m_LabelString;
            set => m_LabelString = value ?? string.Empty;
        }

        public object RuntimeKey => m_LabelString;

        public override string ToString() => m_LabelString;
    }
}
