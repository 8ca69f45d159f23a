/*
 * Checks the Evretec container's registration rules and the command lifecycle that ties a
 * RevitAppCommand to its app. The nested types are fixtures. Consumer shows constructor injection,
 * ContextApp does nothing on startup and shutdown, and DocumentTitleCommand reports the active
 * document's title through IRevitContext. With ContextApp's own hooks empty, the command's result
 * depends only on whether the app has been started.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Evretec.Abstractions.V9;
using Evretec.Core.V9;
using Evretec.Revit.V9;
using Evretec.Revit.V9.Applications;
using Evretec.Revit.V9.Commands;
using zalrator.ConduitMaterial.Revit.Commands;
using Xunit;

namespace AddIns.Tests
{
    public class EvretecFrameworkTests
    {
        public interface IGreeter
        {
        }

        public class Greeter : IGreeter
        {
        }

        public class Consumer
        {
            public Consumer(IGreeter greeter, IContainer container)
            {
                Greeter = greeter;
                Container = container;
            }

            public IGreeter Greeter { get; }
            public IContainer Container { get; }
        }

        [ContainerProvider("4F7B2C1D-8E9A-4B3C-A1D2-E3F405162738")]
        public class ContextApp : RevitApp
        {
            public override Result OnStartup(IContainer container, UIControlledApplication application) => Result.Succeeded;
            public override Result OnShutdown(IContainerResolver container, UIControlledApplication application) => Result.Succeeded;
        }

        public class DocumentTitleCommand : RevitAppCommand<ContextApp>
        {
            public override Result Execute(IContainerResolver container, ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                message = container.Resolve<IRevitContext>().GetDocument().Title;
                return Result.Succeeded;
            }
        }

        /// <summary>
        /// Each new registration for a service type replaces the one before it: transient, then
        /// singleton, then a given instance. Consumer is never registered, yet it resolves with its
        /// parameters injected.
        /// </summary>
        [Fact]
        public void ContainerFollowsItsRegistrationRules()
        {
            IContainer container = new Container();
            container.AddEvretecCore();
            // AddEvretecCore makes the container resolve to itself as IContainerResolver.
            Assert.Same(container, container.Resolve<IContainerResolver>());
            Assert.ThrowsAny<Exception>(() => container.Resolve<IGreeter>());

            container.AddTransient<IGreeter, Greeter>();
            Assert.NotSame(container.Resolve<IGreeter>(), container.Resolve<IGreeter>());

            container.AddSingleton<IGreeter, Greeter>();
            Assert.Same(container.Resolve<IGreeter>(), container.Resolve<IGreeter>());

            // A registered instance is handed out as is, so the consumer receives that same
            // object.
            var given = new Greeter();
            container.AddSingleton<IGreeter>(given);
            var consumer = container.Resolve<Consumer>();
            Assert.Same(given, consumer.Greeter);
            Assert.Same(container, consumer.Container);
        }

        /// <summary>
        /// ConduitMaterialCommand's app is never started here, so the command fails and leaves a
        /// non-empty message. DocumentTitleCommand succeeds only between its app's OnStartup and
        /// OnShutdown.
        /// </summary>
        [Fact]
        public void CommandRunsOnlyWhileItsAppIsStarted()
        {
            var session = new RevitSession();
            var document = session.OpenProject();
            var commandData = new ExternalCommandData(new UIApplication(session.Application));
            var message = "";

            Assert.Equal(Result.Failed, new ConduitMaterialCommand().Execute(commandData, ref message, new ElementSet()));
            Assert.NotEqual("", message);

            var app = new ContextApp();
            Assert.Equal(Result.Succeeded, app.OnStartup(session.UIControlledApplication));
            Assert.Equal(Result.Succeeded, new DocumentTitleCommand().Execute(commandData, ref message, new ElementSet()));
            // The message carries the title of the project opened above, which is the active
            // document.
            Assert.Equal(document.Title, message);

            // After shutdown the same command must fail again.
            app.OnShutdown(session.UIControlledApplication);
            Assert.Equal(Result.Failed, new DocumentTitleCommand().Execute(commandData, ref message, new ElementSet()));
        }
    }
}
