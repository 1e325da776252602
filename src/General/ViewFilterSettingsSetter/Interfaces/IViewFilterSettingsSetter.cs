/*
 * Offers a single parameterless Initialize entry point for the view filter settings setter.
 */
namespace General.ViewFilterSettingsSetter.Interfaces {
    public interface IViewFilterSettingsSetter {
        void Initialize();
    }
}
