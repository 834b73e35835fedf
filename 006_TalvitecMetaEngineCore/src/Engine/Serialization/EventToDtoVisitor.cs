/*
 * Turns each engine event kind into an EventDto in which only the member for that kind is set.
 * Every Visit builds the kind-specific DTO, copies the key or id into either its integer field or
 * its string field depending on IsIndexKey, and wraps the result. The visitor holds no state, so
 * one shared instance serves all calls. Set-value events pass through the bundle value converter
 * without string interning, so the output never refers to an interned-string table.
 */
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    public class EventToDtoVisitor : IEventVisitor<EventDto>
    {
        public static readonly EventToDtoVisitor Instance = new EventToDtoVisitor();

        private EventToDtoVisitor()
        {
        }

        public EventDto Visit(BundleValueRemovedEvent @event)
        {
            var eventDto = new BundleValueRemovedEventDto();

            var bundleKey = @event.Key;

            // An index key fills IndexKey and a symbol key fills SymbolKey; the other field keeps
            // its default.
            if (bundleKey.IsIndexKey)
            {
                eventDto.IndexKey = bundleKey.IndexKey;
            }
            else
            {
                eventDto.SymbolKey = bundleKey.SymbolKey;
            }

            return new EventDto
            {
                BundleValueRemoved = eventDto
            };
        }

        public EventDto Visit(BundleSetValueEvent @event)
        {
            var bundleValueSetDto = new BundleValueSetEventDto();

            // The value visitor creates the entry DTO first, and the key is written onto that same
            // object below, so key and value travel together in one BundleEntryDto.
            var bundleEntryDto = @event.Value.Accept(BundleValueToDtoVisitor.WithoutStringsInterning);
            
            bundleValueSetDto.Entry = bundleEntryDto;

            var bundleKey = @event.Key;

            if (bundleKey.IsIndexKey)
            {
                bundleEntryDto.IndexKey = bundleKey.IndexKey;
            }
            else
            {
                bundleEntryDto.SymbolKey = bundleKey.SymbolKey;
            }

            return new EventDto
            {
                BundleValueSet = bundleValueSetDto
            };
        }

        public EventDto Visit(CharacterCreatedEvent @event)
        {
            var eventDto = new CharacterCreatedEventDto();

            var id = @event.Id;

            // Ids follow the same split as bundle keys: the integer form goes to CharacterIntId,
            // and the symbol form goes to CharacterStringId.
            if (id.IsIndexKey)
            {
                eventDto.CharacterIntId = id.IndexKey;
            }
            else
            {
                eventDto.CharacterStringId = id.SymbolKey;
            }

            return new EventDto
            {
                CharacterCreated = eventDto
            };
        }

        public EventDto Visit(ItemCreatedEvent @event)
        {
            var eventDto = new ItemCreatedEventDto();

            var id = @event.Id;

            if (id.IsIndexKey)
            {
                eventDto.ItemIntId = id.IndexKey;
            }
            else
            {
                eventDto.ItemStringId = id.SymbolKey;
            }

            // The blueprint id is optional; when it is absent, ItemBlueprintId stays null.
            if (@event.BlueprintId.TryGet(out var blueprintId))
            {
                eventDto.ItemBlueprintId = blueprintId.Value;
            }

            return new EventDto
            {
                ItemCreated = eventDto
            };
        }

        public EventDto Visit(ItemRemovedEvent @event)
        {
            var eventDto = new ItemRemovedEventDto();

            var id = @event.Id;

            if (id.IsIndexKey)
            {
                eventDto.ItemIntId = id.IndexKey;
            }
            else
            {
                eventDto.ItemStringId = id.SymbolKey;
            }

            return new EventDto
            {
                ItemRemoved = eventDto
            };
        }
    }
}
