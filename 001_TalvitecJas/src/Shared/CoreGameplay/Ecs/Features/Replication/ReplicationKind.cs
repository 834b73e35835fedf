namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication {
    /// <summary>
    /// Backed by a byte, with values 0 to 3 in declaration order. Public is 0, so a default value
    /// means the component replicates to everyone. Meta components are cleaned up but never sent
    /// over the network.
    /// </summary>
    public enum ReplicationKind : byte {
        /// <summary>
        /// Реплицируется для всех
        /// </summary>
        Public,

        /// <summary>
        /// Реплицируется: владелец, наблюдатели
        /// </summary>
        Private,

        /// <summary>
        /// Реплицируется один раз при создании сущности
        /// Аналог Init.
        /// Если компонент имеет атрибут AutoReplicate, то после создания сущности он
        /// проверяет, изменился ли он и реплицирует его вместе с AutoReplicate домами.
        /// Если же компонент не имеет атрибута AutoReplicate, то его необходимо вручную
        /// добавить в репликацию через вызов NetworkEntity.AddExtra<T>
        ///        
        /// Будьте внимательны, данный ReplicationKind не эквивалентен Replicate == false,
        /// Т.е. значение Init не говорит о том, что этот компонент никогда не будет реплицирован.
        /// Значение Init лишь говорит о том, что этот компонент может реплицироваться
        /// только при создании сущности.
        /// </summary>
        Init,

        /// <summary>
        /// Репликация применяется только со стороны сервера.
        /// Тег CleanServerReplicationSystem будет проходить и корректно очищать компоненты с этим типом,
        /// но при этом сами компоненты не будут отправляться по сети.
        /// </summary>
        Meta
    }
}
