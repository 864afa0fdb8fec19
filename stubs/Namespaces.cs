// Stand-ins for namespaces that the scripts import and take nothing from: the joystick package
// CnControls and the engine's social platforms.
namespace CnControls { }
namespace UnityEngine.SocialPlatforms { }
