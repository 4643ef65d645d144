/*
 * Guards the service host with a named cross-process mutex so that only one holder runs it, and on
 * success optionally registers the process for restart before creating the host. The mutex stays
 * held in the field until Dispose releases it, so the caller must keep the environment alive for
 * as long as the host runs. A failed attempt sets the field back to null.
 */
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Windows;

namespace QuareFen.Services
{
    public class ServiceHostEnvironment : IServiceHostEnvironment
    {
        private readonly bool registerForRestart;
        private readonly Func<IServiceHost> serviceHostFactory;
        private readonly IApplicationRecoveryAndRestart applicationRecoveryAndRestart;
        private readonly IMutexFactory mutexFactory;
        private readonly Func<ILogger> loggerFactory;
        private ICrossProcessSynchronizationMutex mutex;
        private ILogger logger;

        public ServiceHostEnvironment(Func<ILogger> loggerFactory, Func<IServiceHost> serviceHostFactory, IApplicationRecoveryAndRestart applicationRecoveryAndRestart, IMutexFactory mutexFactory, bool registerForRestart)
        {
            this.registerForRestart = registerForRestart;
            this.loggerFactory = loggerFactory;
            this.serviceHostFactory = serviceHostFactory;
            this.applicationRecoveryAndRestart = applicationRecoveryAndRestart;
            this.mutexFactory = mutexFactory;
        }

        public void Dispose()
        {
            try
            {
                mutex?.ReleaseMutex();
                mutex?.Dispose();
            }
            catch (Exception ex)
            {
                logger?.LogError(ex);
            }
            finally
            {
                mutex = null;
            }
        }

        public bool TryStartExclusive(string name, out IServiceHost serviceHost)
        {
            serviceHost = null;

            // A second call on the same instance, after a successful one, returns false without
            // touching the held mutex.
            if (mutex is not null)
            {
                return false;
            }

            // The Local\ prefix places the name in the current session's kernel object namespace,
            // so each session gets its own mutex.
            mutex = mutexFactory.CreateCrossProcessSynchronizationMutex(@$"Local\{name}");

            bool lockTaken = false;

            try
            {
                // This waits only 1 ms, so a process that finds the mutex held gives up almost at
                // once; an exception from the wait is treated as not acquired, except an abandoned
                // mutex, which the wait has acquired.
                lockTaken = mutex.WaitOne(1);
            }
            catch (AbandonedMutexException)
            {
                lockTaken = true;
            }
            catch (Exception)
            {
                // Ignore exception
            }

            if (lockTaken)
            {
                logger = loggerFactory();

                try
                {
                    if (registerForRestart)
                    {
                        uint hresult = applicationRecoveryAndRestart.RegisterApplicationRestartMode(null, IApplicationRecoveryAndRestart.RestartFlags.None);

                        if (hresult != 0)
                        {
                            // The code is shown in hex; for example, a result of 5 is logged as
                            // 0x5. Registration failure is only a warning and does not stop the
                            // host from being created.
                            logger.LogWarn($"Failed to register application restart. Error Code: 0x{hresult:X}");
                        }
                    }

                    serviceHost = serviceHostFactory.Invoke();
                }
                catch (Exception ex)
                {
                    // If registration or host creation throws, it is logged, the lock is released
                    // and false is returned, so the exception never reaches the caller.
                    logger.LogError(ex);
                    mutex.ReleaseMutex();
                    mutex.Dispose();
                    mutex = null;
                    lockTaken = false;
                }
            }
            else
            {
                mutex.Dispose();
                mutex = null;
            }

            return lockTaken;
        }
    }
}
