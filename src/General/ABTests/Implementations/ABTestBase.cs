/*
 * Base for A/B tests: Initialize decides whether the test of the given type is active and which
 * group the player belongs to. Test data comes from the external provider once it has loaded,
 * otherwise from the internal provider. An active test asks the groups storage for an existing or
 * new group. IsActive and GroupId stay false and 0 until Initialize runs.
 */
using General.ABTests.Enums;
using General.ABTests.Interfaces;

namespace General.ABTests.Implementations
{
    public abstract class ABTestBase
    {
        private readonly IABTestsGroupsStorage _groupsStorage;
        private readonly IABTestsInternalDataProvider _internalDataProvider;
        private readonly IABTestsExternalDataProvider _externalDataProvider;
        private readonly EABTestType _testType;

        protected ABTestBase(EABTestType testType, IABTestsGroupsStorage groupsStorage,
            IABTestsInternalDataProvider internalDataProvider, IABTestsExternalDataProvider externalDataProvider)
        {
            _testType = testType;
            _groupsStorage = groupsStorage;
            _internalDataProvider = internalDataProvider;
            _externalDataProvider = externalDataProvider;
        }

        public bool IsActive { get; private set; }

        public int GroupId { get; private set; }

        public void Initialize()
        {
            var data = _externalDataProvider.IsLoaded
                ? _externalDataProvider.GetData(_testType)
                : _internalDataProvider.GetData(_testType);

            IsActive = data != null;
            GroupId = IsActive ? _groupsStorage.GetGroupOrCreateNew(_testType) : 0;
        }
    }
}
