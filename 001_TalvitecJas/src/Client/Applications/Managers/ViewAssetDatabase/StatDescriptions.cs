/*
 * Asset from the JAS menu that holds an Inspector-edited array of StatDescription entries,
 * read-only to code.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    [CreateAssetMenu(fileName = "StatDescription", menuName = "JAS/Descriptions/Stat", order = 0)]
    public class StatDescriptions : ScriptableObject
    {
        [field: SerializeField]
        public StatDescription[] StatDescriptionsArray { get; private set; }
    }
}
