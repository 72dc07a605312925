/*
 * Declares an empty class whose behavior comes entirely from MonoSingleton<CoroutineManager>.
 */
using MyLife;

namespace Localization
{
    public class CoroutineManager : MonoSingleton<CoroutineManager>
    {

    }
}
