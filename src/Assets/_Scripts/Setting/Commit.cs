// Missing from the first commit: what a setting item runs after its value changed (SPage, SToggle, SToggleGroup).
namespace Setting
{
    public delegate void Commit();
}
