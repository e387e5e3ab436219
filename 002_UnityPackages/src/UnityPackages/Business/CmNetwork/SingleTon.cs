/*
 * Gives any class with a public parameterless constructor one lazily created shared instance,
 * built on the first read of Instance. The null check is repeated inside the lock so that
 * concurrent first reads construct only one object.
 */
namespace UnityPackages.Business.CmNetwork
{
    public class SingleTon<T> where T : class, new()
    {
        private static readonly object locker = new object();// 创建同步锁对象

        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)  // 第一次检查
                {

                    lock (locker)  // 希望对Instance实例的创建代码实现同步
                    {
                        if (instance == null)// 第二次检查
                        {
                            instance = new T();
                        }
                    }

                }

                return instance;
            }
        }
    }
}
