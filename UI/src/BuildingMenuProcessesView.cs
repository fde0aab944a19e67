using QUATELOR;
using QUATELOR.Common;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NDialogs;
using UnityEngine;
using QUATELOR.Common;
using UI.Helpers;
using UnityEngine.Rendering;


/// <summary>
/// Empty component with no behaviour yet.
/// </summary>
public class BuildingMenuProcessesView : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
