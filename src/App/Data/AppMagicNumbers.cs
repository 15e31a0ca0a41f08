/*
 * Groups shared game constants as compile-time values, which other code reads directly without an
 * instance.
 */
namespace App.Data
{
    public class AppMagicNumbers
    {
        public const int maxСhests = 5;
        public const int chestRechargeTime = 3600;

        
    }
}
