// Stands in for the p11 library: the enums of its components and dialogs.
namespace p11.UI;

public enum ButtonVariant { None = 0, OutlinePrimary = 1, Secondary = 2, Primary = 3, Success, Danger, Info, Link, Outline, Outline_Danger, DangerOutline, SuccessOutline, Dark, DarkOutline }

public enum DialogPurpose { Alert, Confirm, Danger, Error, Info, Information, Ok, Question, YesNo }

public enum MessageBoxResult { None, Yes, No, OK, Cancel }

public enum Size { Small = 0, Large = 1, Medium = 2, Sm = Small, Lg = Large, LG = Large }

public enum HoverEffectVariant { Default = 0, Glow = 1, Lift = 2 }

public enum IconPosition { Start = 0, Left = Start, Right = 1 }

public enum NativeDevice { Web, Android, iOS }

public enum BackgroundVariant { Light }

public enum LabelVariant { Title, Subtitle }

public enum ToastPosition { BottomRight }

public enum ButtonOrientation { Horizontal, Vertical }
