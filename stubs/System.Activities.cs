// Stand-in for System.Activities (Windows Workflow Foundation, .NET Framework only): what the
// activities derive from and use, and WorkflowInvoker to run one.
namespace System.Activities
{
    public abstract class Activity
    {
        public string DisplayName { get; set; }

        internal abstract object Run(CodeActivityContext context);
    }

    public abstract class CodeActivity<TResult> : Activity
    {
        protected abstract TResult Execute(CodeActivityContext context);

        internal override object Run(CodeActivityContext context)
        {
            return Execute(context);
        }
    }

    public sealed class CodeActivityContext
    {
        internal CodeActivityContext()
        {
        }
    }

    public sealed class InArgument<T>
    {
        private readonly T _value;

        public InArgument(T value)
        {
            _value = value;
        }

        public T Get(CodeActivityContext context)
        {
            return _value;
        }
    }

    public sealed class RequiredArgumentAttribute : Attribute
    {
    }

    public static class WorkflowInvoker
    {
        /// <summary>
        /// Runs the activity's Execute and returns its result.
        /// </summary>
        public static object Invoke(Activity activity)
        {
            return activity.Run(new CodeActivityContext());
        }
    }
}
