using System.Threading.Tasks;

namespace System.Threading.Tasks
{
    /// <summary>
    /// TasksExtension
    /// </summary>
    public static class TasksExtension
    {
        /// <summary>
        /// just ignore
        /// </summary>
        /// <param name="task"></param>
        public static void Forget(this Task task)
        {
            //just ignore
        }
    }
}
