// Stand-in for the car controller package's settings asset (RCC_Settings): only the controller type.
public class RCC_Settings
{
    public enum ControllerType { Mobile, Keyboard }

    public static RCC_Settings Instance = new RCC_Settings();

    public ControllerType controllerType;
}
