/*
 * Registers an object in ServiceLocator under its compile-time type and returns the registration
 * handle.
 */
using System;

namespace ObnoZo.MasterData
{
    public static class MasterDataUtil
    {
        public static IDisposable Register<CollectionType>(CollectionType data)
            where CollectionType : class
        {
            return ServiceLocator.Register<CollectionType>(data);
        }
    }
}
