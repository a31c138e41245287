// Stand-ins for namespaces that the project imports and calls nothing of.
namespace DG.Tweening { }
namespace Facebook.Unity { }
namespace MoreMountains.Tools { }
namespace UniRx.Triggers { }
