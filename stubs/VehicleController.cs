// Stand-in for the vehicle-physics asset's car controller and its UI handle. The scripts only
// switch the controller's enabled off and hold handles as fields; no car physics here.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
}

public class RCCUIController : MonoBehaviour
{
}
