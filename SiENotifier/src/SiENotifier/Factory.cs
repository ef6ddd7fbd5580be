using System;
using System.Collections.Generic;

namespace SiENotifier
{
    /// <summary>
    /// Being a struct, a copy made before the first Register gets its own list; copies made
    /// afterwards share one list.
    /// </summary>
    public struct Factory<KeyType, GeneralProduct>
    {          
        /// <summary>
        /// Generic Factory.
        /// </summary>
        /// <typeparam name="KeyType">The type of the key is typically either int or string.
        ///   But you can use any type. The key cannot be handled as a constructor parameter.
        ///   
        ///   For example, if the product take one string as parameter, you have two options:
        ///     * use "string" as key type and send the string to Create method.
        ///     * use "int" (or a product number) as key type, convert the string into int and call the default constructor.
        ///     
        ///   You cannot declare a key type of "string" and use "Create(key, string)" to call a different constructor.
        /// </typeparam>
        /// <typeparam name="GeneralProduct">The product type. If you use an abstract product, then the type will never be created.
        ///   (not tested)</typeparam>
        private delegate GeneralProduct CreateFunctor();
        
		private System.Collections.Generic.SortedList<KeyType, CreateFunctor> m_mapProducts;

        /// <summary>
        /// Register a product creation.
        /// </summary>
        /// <typeparam name="SpecificProduct">Type name of the product.</typeparam>
        /// <param name="key">Key associated with the product. This key is used when calling Create.</param>
        public void Register<SpecificProduct>(KeyType key)
            where SpecificProduct : GeneralProduct, new()
        {
            if (m_mapProducts == null)
            {
                m_mapProducts = new SortedList<KeyType, CreateFunctor>();
          }

            CreateFunctor CreatorForMySpecificProduct = new CreateFunctor(Creator<SpecificProduct>);
            // A duplicate key throws ArgumentException from SortedList and a null key throws
            // ArgumentNullException; KeyType must be comparable by the default comparer.
            m_mapProducts.Add(key, CreatorForMySpecificProduct);
        }

        public GeneralProduct Create(KeyType key)
        {
            if (m_mapProducts != null && m_mapProducts.ContainsKey(key))
            {
                CreateFunctor ptrOnCreatorForProductCorrespondingToMyKey = m_mapProducts[key];
                return ptrOnCreatorForProductCorrespondingToMyKey();
            }

            // Unknown keys, or a factory with nothing registered, yield default: null for
            // reference products.
            return default(GeneralProduct);
        }

        /// <summary>
        /// Method that create new product.
        /// </summary>
        /// <typeparam name="SpecificProduct">Product type.</typeparam>
        /// <returns></returns>
        private GeneralProduct Creator<SpecificProduct>() where SpecificProduct : GeneralProduct, new()
        {
            // Every call builds a new instance; nothing is cached.
            return new SpecificProduct();
        }
    };
}
