// Stands in for CodeBoxControl's SpellChecker: the Author only registers it as a container singleton.
namespace CodeBoxControl
{
    public class SpellChecker
    {
    }
}
