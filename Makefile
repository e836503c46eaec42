# make test: builds the program and its tests and runs the tests against the stand-in search
# engine (stubs/engine.py); make run: starts the program with the stand-in. PORT is its port.
PORT = 8765
NUNIT = /usr/lib/cli
export MONO_IOMAP = all
export http_proxy = http://127.0.0.1:$(PORT)
ENGINE = python3 stubs/engine.py $(PORT) & engine=$$!; trap 'kill $$engine' EXIT; sleep 1

build:
	xbuild /nologo /verbosity:quiet googlescan.csproj
	mkdir -p tests/bin
	cp bin/googlescan.exe tests/bin/
	mcs -nologo -out:tests/bin/tests.exe -r:tests/bin/googlescan.exe -r:System.Data -r:System.Drawing \
	  -r:System.Windows.Forms -r:$(NUNIT)/nunit.framework-2.6.3/nunit.framework.dll \
	  -r:$(NUNIT)/nunit-console-runner-2.6.3/nunit-console-runner.dll tests/*.cs

test: build
	$(ENGINE); xvfb-run -a mono tests/bin/tests.exe

run: build
	$(ENGINE); if [ -n "$$DISPLAY" ]; then mono bin/googlescan.exe; else xvfb-run -a mono bin/googlescan.exe; fi

.PHONY: build test run
